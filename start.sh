#!/bin/sh
# Builds the site and serves it on http://127.0.0.1:8080/ (fastcgi-mono-server4 behind nginx); "stop" stops it.
set -e
cd "$(dirname "$0")"
run=/tmp/starttobike
if [ "$1" = stop ]; then
    nginx -c $run/nginx.conf -s stop; pkill -f fastcgi-mono-server4; exit
fi
dotnet build src
mkdir -p src/App_Data $run
cat > $run/nginx.conf <<END
pid $run/nginx.pid; error_log $run/error.log; events {}
http { access_log off; server { listen 127.0.0.1:8080; root $PWD/src; location / { fastcgi_pass 127.0.0.1:9000;
    include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO ""; fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; } } }
END
nohup fastcgi-mono-server4 /applications=/:$PWD/src/ /socket=tcp:127.0.0.1:9000 > $run/mono.log 2>&1 &
nginx -c $run/nginx.conf
